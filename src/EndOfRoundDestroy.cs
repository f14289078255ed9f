using UnityEngine;

public class EndOfRoundDestroy : MonoBehaviour
{
    public bool DestroyFlag;
    // Start is called before the first frame update
    void Start()
    {
        DestroyFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (DestroyFlag)
        {
            Destroy(this.gameObject);
        }
        
    }
}

using UnityEngine;

public class findSunPos : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Shader.SetGlobalVector("_SunDirection", this.transform.forward);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

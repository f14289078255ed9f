/*
 * Lets other code switch a whole object off and on by setting EMPOnTrigger or EMPOffTrigger, which
 * Update consumes once and clears. Switching on caches and disables the object's MonoBehaviours,
 * then re-enables this one, TowerCost and the MeshRenderer. Switching off re-enables everything in
 * that cache.
 */
using UnityEngine;

public class EMPlistener : MonoBehaviour
{
    public bool isEMPd;
    public bool EMPOnTrigger;
    public bool EMPOffTrigger;
    private MonoBehaviour[] comps;

    // Start is called before the first frame update
    void Start()
    {
        this.isEMPd = false;
        this.EMPOnTrigger = false;
        this.EMPOffTrigger = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(this.EMPOnTrigger)
        {
            this.isEMPd = true;
            ToggleEMP();
            this.EMPOnTrigger = false;
        }
        // Off is checked after on, so if both are set in one frame the object ends up enabled.
        if(this.EMPOffTrigger)
        {
            this.isEMPd = false;
            ToggleEMP();
            this.EMPOffTrigger = false;
        }
    }

    void ToggleEMP()
    {
        if(isEMPd)
        {
            comps = GetComponents <MonoBehaviour>();

            foreach (MonoBehaviour comp in comps)
            {
                comp.enabled = false;
            }
            // This component is in comps, so it is re-enabled here; otherwise Update would stop
            // and never see EMPOffTrigger.
            this.enabled = true;

            if(GetComponent<MeshRenderer>() != null)
            {
                GetComponent<MeshRenderer>().enabled = true;
            }

            if (GetComponent<TowerCost>() != null)
            {
                GetComponent<TowerCost>().enabled = true;
            }

        }
        else
        {
            foreach (MonoBehaviour comp in comps)
            {
                comp.enabled = true;
            }
        }
    }
}

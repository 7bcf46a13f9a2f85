/*
 * Drives a hot bar of five slots whose open and closed states are played through animator
 * triggers, with a change field panel that can be shown on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class HotBar : MonoBehaviour {


     public Animator anim;
    public GameObject ChangeField;  

    public List<HotSlot> slots = new List<HotSlot>();

   public bool close;
    // Use this for initialization
    void Start()
    {
        // The first five children must each carry a HotSlot; child order is slot order.
        for(int i = 0; i < 5; i++)
        {
           slots.Add( transform.GetChild(i).GetComponent<HotSlot>());
        }
    }

    public void OpenChangeField()
    {
        ChangeField.SetActive(true);
    }

    public void OnOpenHot()
    {
        if (!close)
        {
            anim.SetTrigger("CloseHot");
            if (ChangeField.activeInHierarchy)
            {
                ChangeField.SetActive(false);
            }
            close = true;
        }
        else
        {
            anim.SetTrigger("OpenHot");
            close = false;
        }
    }

    public void OnCloseHotForInventory()
    {
        
    }

    
}

/*
 * Crafts items from wood, stone and metall in the inventory behind a timed progress bar. A button
 * calls MakingButt, which uses Making to set the recipe's needs and scan inventory slots for each
 * resource, recording the slot indices and whether enough was found. If all three suffice, a flag
 * blocks further crafts, the bar is shown and the MakeItem coroutine waits time seconds while
 * Update fills the bar. AddItem then takes the needed amounts from the recorded slots and adds the
 * crafted item to the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CraftController : MonoBehaviour
{


    public GameObject makingBar;
    public Image makingProgress;
    public ItemDatabase database;
    InventoryController inventory;

    /// <summary>
    /// Counts sum the amounts found during a scan and are reset to zero at its end; the Need values
    /// hold the recipe's amounts, and AddItem also counts them down as the amount still to remove.
    /// </summary>
    int woodCount, stoneCount, metallCount, woodNeed, stoneNeed, metallNeed;
    int woodId, stoneId, metallId;
    /// <summary>
    /// Set by Making when the found amount reaches the need or when none of that resource is
    /// needed; AddItem checks them again and clears them.
    /// </summary>
    bool woodEx, stoneEx, metallEx;
    /// <summary>
    /// True from the start of a craft until MakeItem finishes; while it is set, MakingButt and
    /// MakingMeat start nothing and Update advances the bar.
    /// </summary>
    bool make;
    /// <summary>
    /// Entry k is database.items[k + 6], so button id k maps to database index k + 6.
    /// </summary>
    public List<Item> itemRecepts = new List<Item>();
    public List<int> slotUsles = new List<int>();
    /// <summary>
    /// Inventory slot indices holding each resource, in ascending slot order, filled by Making and
    /// consumed by AddItem.
    /// </summary>
    public List<int> woodIds = new List<int>();
    public List<int> stoneIds = new List<int>();
    public List<int> metallIds = new List<int>();

    /// <summary>
    /// Craft duration in seconds, used both for the wait and for the bar's fill rate.
    /// </summary>
    float time = 3;

    // Use this for initialization
    void Start()
    {
        database = GetComponent<ItemDatabase>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();

        // Items below index 6 are skipped; each later database item becomes a recipe.
        for (int i = 6; i < database.items.Count; i++)
        {
            itemRecepts.Add(database.items[i]);
        }
        
        makingBar.SetActive(false);

    }


    public void MakingButt(int id)
    {


        if (!make)
        {
            // Making fills the need values, the slot lists and the three flags that the check
            // below reads.
            Making(id);
            if (woodEx && metallEx && stoneEx)
            {
                make = true;
                makingBar.SetActive(true);
                StartCoroutine(MakeItem(id));
            }
        }

    }
    /// <summary>
    /// id is the button id without the offset; AddItem adds the 6 itself.
    /// </summary>
    IEnumerator MakeItem(int id)
    {
        yield return new WaitForSeconds(time);
        print("(Count)" + woodCount + "w  " + metallCount + "m  " + stoneCount + "  s");
        AddItem(id);
        makingBar.SetActive(false);
        makingProgress.fillAmount = 0;
        make = false;
    }
    void Update()
    {
        if (make)
        {
            // Adding deltaTime / time each frame brings the fill to about 1 after time seconds;
            // with time 3 at 60 frames per second each frame adds about 0.0056.
            makingProgress.fillAmount += Time.deltaTime / time;
        }
    }
    public void MakingMeat()
    {

        // Takes one from the first slot named raw meat, emptying the slot when it reaches zero,
        // then starts button id 10, the recipe at database index 16.
        for (int i = 0; i < inventory.Item.Count; i++)
        {
            if (inventory.Item[i].itemName == "raw meat" && !make)
            {
                inventory.Item[i].itemValue--;
                if (inventory.Item[i].itemValue <= 0)
                {
                    inventory.Item[i] = new Item();
                }
                inventory.Slots[i].GetComponent<SlotScript>().SlotUpdate();
                MakingButt(10);
                break;

            }
        }

    }
    void Making(int id)
    {

        woodEx = false;
        metallEx = false;
        stoneEx = false;
        woodIds.Clear();
        stoneIds.Clear();
        metallIds.Clear();



        // Only this local copy is shifted to the database index. Ids 0 and 1 use the fixed amounts
        // below; others read the recipe's wood, stone and metall fields.
        id = id + 6;
        if (id == 6)
        {
            print("craft " + itemRecepts[id - 6].itemName);

            woodNeed = 100;
            stoneNeed = 0;
            metallNeed = 100;

        }
        else if (id == 7)
        {
            print("craft " + itemRecepts[id - 6].itemName);

            woodNeed = 50;
            stoneNeed = 50;
            metallNeed = 0;

        }
        else
        {
            woodNeed = itemRecepts[id - 6].wood;
            stoneNeed = itemRecepts[id - 6].stone;
            metallNeed = itemRecepts[id - 6].metall;
        }

        if (woodNeed > 0)
        {
            // Every wood slot is added to woodIds, not only those needed; the flag turns true once
            // the running total reaches woodNeed, so a need of 100 with slots of 60 and 70 sets it
            // at the second slot.
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "wood")
                {
                    woodCount += inventory.Item[i].itemValue;
                    woodIds.Add(i);
                    if (woodCount >= woodNeed)
                    {
                        woodEx = true;
                    }
                }
            }

        }
        // A need of zero counts as met without scanning; stone and metall below follow the same
        // rule.
        if (woodNeed == 0)
            woodEx = true;

        if (stoneNeed > 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "stone")
                {
                    stoneCount += inventory.Item[i].itemValue;
                    stoneIds.Add(i);
                    if (stoneCount >= stoneNeed)
                    {
                        stoneEx = true;
                    }
                }
            }

        }
        if (stoneNeed == 0)
            stoneEx = true;

        if (metallNeed > 0)
        {
            for (int i = 0; i < inventory.Item.Count; i++)
            {
                if (inventory.Item[i].itemName == "metall")
                {
                    metallCount += inventory.Item[i].itemValue;
                    metallIds.Add(i);
                    if (metallCount >= metallNeed)
                    {
                        metallEx = true;
                    }
                }
            }

        }
        if (metallNeed == 0)
            metallEx = true;



        // Reset so the next scan starts from zero instead of adding to this one.
        woodCount = 0;
        stoneCount = 0;
        metallCount = 0;



    }


    void AddItem(int id)
    {
        print("(Need)" + woodNeed + "w  " + metallNeed + "m  " + stoneNeed + "  s");
        print("(EX)" + woodEx + "w  " + metallEx + "m  " + stoneEx + "  s");
        
        // Checked again because this runs after the wait, using the flags and needs from the last
        // Making call.
        if (woodEx && metallEx && stoneEx)
        {




            print(woodNeed + ": wn__" + stoneNeed + ": sn__" + metallNeed + ": mn");
            // Walks the recorded slots in order: a slot holding less than the remaining need is
            // emptied and the need reduced; otherwise the remainder is taken from it and the need
            // becomes zero, so later slots are left alone. A need of 100 with slots of 60 and 70
            // leaves the first empty and the second at 30.
            for (int i = 0; i < woodIds.Count; i++)
            {


                if (woodNeed > inventory.Item[woodIds[i]].itemValue)
                {

                    woodNeed -= inventory.Item[woodIds[i]].itemValue;

                    inventory.Item[woodIds[i]] = new Item();
                    inventory.Slots[woodIds[i]].GetComponent<SlotScript>().SlotUpdate();
                }
                else if (woodNeed != 0)
                {

                    inventory.Item[woodIds[i]].itemValue -= woodNeed;

                    woodNeed = 0;
                    if (inventory.Item[woodIds[i]].itemValue <= 0)
                    {
                        print("ale");
                        inventory.Item[woodIds[i]] = new Item();
                    }

                    print(inventory.idSlotUpdate);
                    inventory.Slots[woodIds[i]].GetComponent<SlotScript>().SlotUpdate();
                }



            }

            // Same removal as for wood, applied to the stone slots.
            for (int i = 0; i < stoneIds.Count; i++)
            {


                if (stoneNeed > inventory.Item[stoneIds[i]].itemValue)
                {

                    stoneNeed -= inventory.Item[stoneIds[i]].itemValue;
                    inventory.Item[stoneIds[i]] = new Item();

                    inventory.Slots[stoneIds[i]].GetComponent<SlotScript>().SlotUpdate();
                }
                else if (stoneNeed != 0)
                {

                    inventory.Item[stoneIds[i]].itemValue -= stoneNeed;

                    stoneNeed = 0;
                    if (inventory.Item[stoneIds[i]].itemValue <= 0)
                        inventory.Item[stoneIds[i]] = new Item();

                    inventory.Slots[stoneIds[i]].GetComponent<SlotScript>().SlotUpdate();

                }



            }

            // Same removal again for the metall slots.
            for (int i = 0; i < metallIds.Count; i++)
            {


                if (metallNeed > inventory.Item[metallIds[i]].itemValue)
                {

                    metallNeed -= inventory.Item[metallIds[i]].itemValue;
                    inventory.Item[metallIds[i]] = new Item();
                    inventory.Slots[metallIds[i]].GetComponent<SlotScript>().SlotUpdate();
                }

                else if (metallNeed != 0)
                {

                    inventory.Item[metallIds[i]].itemValue -= metallNeed;

                    metallNeed = 0;
                    if (inventory.Item[metallIds[i]].itemValue <= 0)
                        inventory.Item[metallIds[i]] = new Item();

                    inventory.Slots[metallIds[i]].GetComponent<SlotScript>().SlotUpdate();
                }

            }

            // The crafted item is added with the database entry's own itemValue as its amount,
            // then the slot whose index inventory.idSlotUpdate holds is refreshed.
            inventory.AddItem(id + 6, database.items[id + 6].itemValue);


            inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();


        }
            // Slot lists and flags are cleared after the timer; Making also starts with empty
            // lists, so a craft with too little leaves none behind.
            woodIds.Clear();
            metallIds.Clear();
            stoneIds.Clear();

            woodEx = false;
            metallEx = false;
            stoneEx = false;


      
    }
}

/*
 * While GameCore reports Gaming, spawns customers on a timer and pays out for taps on certain
 * NPCs. Each spawn picks a normal prefab about 90% of the time and a rich one otherwise, places it
 * at a random spawn point, builds the list of item types on offer and hands one type to
 * NPC.SetBehaviour. A tap that is not over UI is raycast into the 2D scene. Objects tagged NPC
 * with ID 4007 or 4011 pay 200 money per tap until their ClickCount is zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class NPCManager : MonoBehaviour
{
    /// <summary>
    /// The first spawn comes after 7.5 s; later intervals come from popularity.
    /// </summary>
    private float Timer = 7.5f;

    [SerializeField]
    private Transform[] NPCPoints;

    [SerializeField]
    private GameObject[] NormalNPCPrefabs;

    [SerializeField]
    private GameObject[] RichNPCPrefabs;

    [SerializeField]
    private GameObject[] SpecialNPCPrefabs;

    [SerializeField]
    private FloatObjectParent FloatParent;

    private List<ItemType> BuyItemType = new List<ItemType>();

    private void Update()
    {
        if(GameCore.Instance.Gaming)
        {
            Timer -= Time.deltaTime;

            if(Timer <= 0)
            {
                // For example, total popularity 200 gives 3.25 - 1.14 = 2.11 s. From about 395
                // upward the result drops below 1, and the floor holds it at 1 s.
                Timer = 3.25f - (GameCore.Instance.Popularity + GameCore.Instance.TmpPopularity) * 0.0057f;
                Timer = Mathf.Max(Timer, 1);
                Debug.Log(Timer);
                CreateNPC();
            }

            if (Input.GetMouseButtonDown(0) && IsNotOnUI())
            {
                // A raycast with zero direction returns the collider under the tapped point, if
                // there is one.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if(hit.collider == null)
                {
                    return;
                }

                if(!hit.collider.gameObject.CompareTag("NPC"))
                {
                    return;
                }

                NPC npc = hit.collider.GetComponent<NPC>();

                // Both IDs are above 4005, so each such NPC starts with 20 taps, at most 4000
                // money.
                if(npc.ID == 4007 || npc.ID == 4011)
                {
                    if(npc.ClickCount == 0)
                    {
                        return;
                    }

                    npc.ClickNPCRich();
                    GameCore.Instance.AddMoney(200);
                    Vector2 v2 = RectTransformUtility.WorldToScreenPoint(Camera.main, hit.collider.gameObject.transform.position);
                    FloatParent.CreateFloatMoney(v2, true);
                    FloatParent.CreateFloatText(v2, "+200", true);

                    AudioManager.Instance.PlaySound(8, Camera.main.transform.position);
                }
            }
        }
    }

    private void CreateNPC()
    {
        NPC npc;

        // The float Range includes both ends, so values up to 0.9 give about 90% normal customers.
        if (UnityEngine.Random.Range(0f, 1f) <= 0.9f)
        {
            GameObject go = NormalNPCPrefabs[UnityEngine.Random.Range(0, NormalNPCPrefabs.Length)];
            npc = Utils.CreateGameObject<NPC>(go, NPCPoints[UnityEngine.Random.Range(0, NPCPoints.Length)].position);

            // The list is rebuilt on every spawn so that new unlocks apply at once. Toy and Snack
            // always sit at indices 0 and 1.
            BuyItemType.Clear();
            BuyItemType.Add(ItemType.Toy);
            BuyItemType.Add(ItemType.Snack);

            if(GameCore.Instance.IsUnlockFacility(2005))
            {
                BuyItemType.Add(ItemType.IceCreame);
            }

            if(GameCore.Instance.FacilityLevelInfos[8].Level > 0)
            {
                BuyItemType.Add(ItemType.Sausage);
            }

            // The int Range excludes 2, so about 75% of normal customers pick only Toy or Snack
            // and the rest pick from every type on offer. Rich customers use 70% instead.
            if(UnityEngine.Random.Range(0f, 1f) < 0.75f)
            {
                npc.SetBehaviour(BuyItemType[UnityEngine.Random.Range(0, 2)]);
            }
            else
            {
                npc.SetBehaviour(BuyItemType[UnityEngine.Random.Range(0, BuyItemType.Count)]);
            }          
        }
        else
        {
            GameObject go = RichNPCPrefabs[UnityEngine.Random.Range(0, RichNPCPrefabs.Length)];
            npc = Utils.CreateGameObject<NPC>(go, NPCPoints[UnityEngine.Random.Range(0, NPCPoints.Length)].position);

            BuyItemType.Clear();
            BuyItemType.Add(ItemType.Toy);
            BuyItemType.Add(ItemType.Snack);

            if(GameCore.Instance.IsUnlockFacility(2005))
            {
                BuyItemType.Add(ItemType.IceCreame);
            }

            if(GameCore.Instance.FacilityLevelInfos[8].Level > 0)
            {
                BuyItemType.Add(ItemType.Sausage);
            }

            if (UnityEngine.Random.Range(0f, 1f) < 0.7f)
            {
                npc.SetBehaviour(BuyItemType[UnityEngine.Random.Range(0, 2)]);
            }
            else
            {
                npc.SetBehaviour(BuyItemType[UnityEngine.Random.Range(0, BuyItemType.Count)]);
            }
        }
    }


    /// <summary>
    /// Returns true when the pointer is not over a UI element, so taps on UI never reach the scene
    /// raycast.
    /// </summary>
    private bool IsNotOnUI()
    {
        // The touch's fingerId is passed; a mouse click with no touch asks for the mouse pointer (-1).
        if(!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
        {
            return true;
        }

        return false;
    }
}

/*
 * Singleton that holds customer waypoint arrays and the selling panels. GetPath chooses a route
 * for an item type and, as a side effect, tells the NPC which item it will buy and which facility
 * sells it. GetPanel and GetSausagePanel then map that facility to its panel. Toys and snacks each
 * have two shelves with two alternate routes per shelf.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCPath : MonoEnhanced
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake wins.
    /// </summary>
    public static NPCPath Instance { get; private set; }

    [SerializeField]
    private Transform[] Path_ToyShelf1_0;

    [SerializeField]
    private Transform[] Path_ToyShelf1_1;

    [SerializeField]
    private Transform[] Path_ToyShelf2_0;

    [SerializeField]
    private Transform[] Path_ToyShelf2_1;


    [SerializeField]
    private Transform[] Path_SnackShelf1_0;

    [SerializeField]
    private Transform[] Path_SnackShelf1_1;

    [SerializeField]
    private Transform[] Path_SnackShelf2_0;

    [SerializeField]
    private Transform[] Path_SnackShelf2_1;

    [SerializeField]
    private Transform[] Path_Refrigerator;

    [SerializeField]
    private Transform[] Path_Sasuage;

    [SerializeField]
    private ShelfPanel ToyPanel;

    [SerializeField]
    private ShelfPanel ToyPanel2;

    [SerializeField]
    private ShelfPanel SnackPanel;

    [SerializeField]
    private ShelfPanel SnackPanel2;

    [SerializeField]
    private ShelfPanel RefrigeratorPanel;

    [SerializeField]
    private SausagePanel SausagePanel;

    /// <summary>
    /// Each list holds the two alternate routes for one shelf, built in Init from the serialized
    /// arrays.
    /// </summary>
    private List<Transform[]> ToyShelfPathes;
    private List<Transform[]> Toy2ShelfPathes;
    private List<Transform[]> SnackShelfPathes;
    private List<Transform[]> Snack2ShelfPathes;

    private void Awake()
    {
        Instance = this;
        // Calling Init from Awake means the route lists exist as soon as Instance is set.
        Init();
    }

    public override void Init()
    {
        base.Init();

        ToyShelfPathes = new List<Transform[]>();
        Toy2ShelfPathes = new List<Transform[]>();
        SnackShelfPathes = new List<Transform[]>();
        Snack2ShelfPathes = new List<Transform[]>();

        ToyShelfPathes.Add(Path_ToyShelf1_0);
        ToyShelfPathes.Add(Path_ToyShelf1_1);

        Toy2ShelfPathes.Add(Path_ToyShelf2_0);
        Toy2ShelfPathes.Add(Path_ToyShelf2_1);

        SnackShelfPathes.Add(Path_SnackShelf1_0);
        SnackShelfPathes.Add(Path_SnackShelf1_1);

        Snack2ShelfPathes.Add(Path_SnackShelf2_0);
        Snack2ShelfPathes.Add(Path_SnackShelf2_1);
    }

    public Transform[] GetPath(ItemType type, NPC npc) 
    {
        switch(type)
        {
            case ItemType.Toy:

                int id = 0;


                // Once the second shelf is unlocked, values of 0.5 and up send the customer there,
                // about half the time. Otherwise the first shelf is always used.
                if(GameCore.Instance.IsUnlockFacility((int)FacilityType.DoubleToyShop) && UnityEngine.Random.Range(0f, 1f) >= 0.5f)
                {
                    // The ID is 0 when no grid holds an item, but the customer still walks the
                    // route.
                    id = GetID(GameCore.Instance.ToyGrids2);
                    npc.SetBuyItemID(ItemType.Toy, id, (int)FacilityType.DoubleToyShop);

                    // Range(0, 2) yields 0 or 1, one of the two routes.
                    return Toy2ShelfPathes[UnityEngine.Random.Range(0, 2)];
                }
                else
                {
                    id = GetID(GameCore.Instance.ToyGrids);
                    npc.SetBuyItemID(ItemType.Toy, id, (int)FacilityType.ToyShelf);
                    return ToyShelfPathes[UnityEngine.Random.Range(0, 2)];
                }             
                

            case ItemType.Snack:

                int id2 = 0;

                if(GameCore.Instance.IsUnlockFacility((int)FacilityType.DoubleSnackShop) && UnityEngine.Random.Range(0f, 1f) >= 0.5f)
                {
                    id2 = GetID(GameCore.Instance.SnackGrids2);
                    npc.SetBuyItemID(ItemType.Snack, id2, (int)FacilityType.DoubleSnackShop);

                    return Snack2ShelfPathes[UnityEngine.Random.Range(0, 2)];
                }
                else
                {
                    id2 = GetID(GameCore.Instance.SnackGrids);
                    npc.SetBuyItemID(ItemType.Snack, id2, (int)FacilityType.SnackShelf);
                    return SnackShelfPathes[UnityEngine.Random.Range(0, 2)];
                }

                

            case ItemType.IceCreame:
                int id3 = GetID(GameCore.Instance.IcecreamGrids);
                npc.SetBuyItemID(ItemType.IceCreame, id3, (int)FacilityType.RefrigeratorShelf);
                // Returns the serialized array itself; SetBehaviour copies it into its own lists
                // with AddRange.
                return Path_Refrigerator;

            case ItemType.Sausage:
                // Sausages have no shelf grid, so the item ID is fixed at 1088.
                npc.SetBuyItemID(ItemType.Sausage, 1088, (int)FacilityType.Sausage);
                return Path_Sasuage;
        }

        // Any other item type yields no route.
        return null;
    }

    /// <summary>
    /// Only IDs 2001–2005 map to panels; every other ID, the sausage facility included, gives null.
    /// </summary>
    public ShelfPanel GetPanel(int id)
    {
        switch(id)
        {
            case 2001: return ToyPanel;
            case 2002: return ToyPanel2;
            case 2003: return SnackPanel;
            case 2004: return SnackPanel2;
            case 2005: return RefrigeratorPanel;
        }

        return null;
    }

    /// <summary>
    /// Collects the non-zero item IDs from the grids and picks one at random. For example, grids
    /// holding 0, 12, 0 and 7 give 12 or 7; all-empty grids give 0.
    /// </summary>
    private int GetID(List<ShelfGridData> datas)
    {
        List<int> IDs = new List<int>();

        foreach(var v in datas)
        {
            if(v.ItemID != 0)
            {
                IDs.Add(v.ItemID);
            }
        }

        if(IDs.Count == 0)
        {
            return 0;
        }

        return IDs[UnityEngine.Random.Range(0, IDs.Count)];
    }

    public SausagePanel GetSausagePanel()
    {
        return SausagePanel;
    }
}

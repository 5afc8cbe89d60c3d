/*
 * Swaps the sprites of fixed scene renderers to show a chosen skin per facility ID, loading each
 * sprite from Resources by ID and index. After each swap it asks GameCore to recompute income and
 * popularity. LoadData reapplies every saved skin from GameCore, and Instance is set in Awake, so
 * it is null before this object wakes.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    public static SkinManager Instance
    {
        get;
        private set;
    }

    [SerializeField]
    private SpriteRenderer ToyShelf1;

    [SerializeField]
    private SpriteRenderer ToyShelf2;

    [SerializeField]
    private SpriteRenderer SnackShelf1;

    [SerializeField]
    private SpriteRenderer SnackShelf2;

    [SerializeField]
    private SpriteRenderer Refrigerator;

    [SerializeField]
    private SpriteRenderer Counter;

    [SerializeField]
    private SpriteRenderer Wall;

    [SerializeField]
    private SpriteRenderer Floor;

    [SerializeField]
    private SpriteRenderer Shelf;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadData()
    {
        foreach (var item in GameCore.Instance.FacilitySkinDatas)
        {
            this.SwitchSkin(item.ID, item.Index);
        }
    }

    /// <summary>
    /// Sprites load from Images/Facilities/&lt;id&gt;_&lt;level&gt;, so id 2004 with level 2 loads
    /// Images/Facilities/2004_2. A missing sprite makes Resources.Load return null, which clears
    /// that renderer.
    /// </summary>
    public void SwitchSkin(int id, int level)
    {
        switch (id)
        {
            case 2001:
                this.ToyShelf1.sprite = Resources.Load<Sprite>("Images/Facilities/2001_" + level);
                break;
            case 2002:
                this.ToyShelf2.sprite = Resources.Load<Sprite>("Images/Facilities/2002_" + level);
                break;
            case 2003:
                this.SnackShelf1.sprite = Resources.Load<Sprite>("Images/Facilities/2003_" + level);
                break;
            case 2004:
                this.SnackShelf2.sprite = Resources.Load<Sprite>("Images/Facilities/2004_" + level);
                break;
            case 2005:
                this.Refrigerator.sprite = Resources.Load<Sprite>("Images/Facilities/2005_" + level);
                break;
            // IDs 2006 and 2007 each drive two renderers, the second loading a Shelf_ or Floor_
            // sprite with the same level.
            case 2006:
                this.Counter.sprite = Resources.Load<Sprite>("Images/Facilities/2006_" + level);
                this.Shelf.sprite = Resources.Load<Sprite>("Images/Facilities/Shelf_" + level);
                break;
            case 2007:
                this.Wall.sprite = Resources.Load<Sprite>("Images/Facilities/2007_" + level);
                this.Floor.sprite = Resources.Load<Sprite>("Images/Facilities/Floor_" + level);
                break;
            // An unknown ID changes no sprite but still runs the recalculations below.
            default:
                break;
        }
        // Recalculation runs on every call, so LoadData triggers it once per saved skin entry.
        GameCore.Instance.CalculateMinutesIncome();
        GameCore.Instance.CalculatePopularity();
    }
}

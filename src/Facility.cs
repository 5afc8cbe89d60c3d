/*
 * Hides the object when GameCore reports level 0 for FacilityID and shows it otherwise; only a
 * call to Check refreshes this.
 */
using UnityEngine;

public class Facility : MonoBehaviour
{
    public int FacilityID;
    public Transform MoneyMark;
    
    public void Check()
    {
        if(GameCore.Instance.GetFacilityLevelInfo(FacilityID).Level == 0)
        {
            gameObject.Hide();
            return;
        }

        gameObject.Show();        
    }
}

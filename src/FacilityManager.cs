/*
 * Calls Check on every Facility in its serialized list, in list order, whenever CheckStatus is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacilityManager : MonoBehaviour
{
    #region 字段
    [SerializeField] private List<Facility> Facilities;
    #endregion
    #region 公开方法
    public void CheckStatus()
    {
        foreach (var item in Facilities)
        {
            item.Check();
        }
    }
    #endregion
}

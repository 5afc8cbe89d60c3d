using UnityEngine;

public static class Utils
{
    #region Number
    /// <summary>
    /// Below 10000 as is, then 万 (10^4) and 亿 (10^8) with one decimal, truncated and dropped when
    /// zero: 15000 gives "1.5万", 100000 gives "10万", 123456789 gives "1.2亿".
    /// </summary>
    public static string NumberAbbreviation(long number)
    {
        long abs = number < 0 ? -number : number;
        if (abs < 10000)
        {
            return number.ToString();
        }
        // Tenths of the unit, e.g. 15999 gives 15 tenths of 万.
        long tenths = abs < 100000000 ? abs / 1000 : abs / 10000000;
        string text = (number < 0 ? "-" : "") + (tenths / 10);
        if (tenths % 10 != 0)
        {
            text += "." + (tenths % 10);
        }
        return text + (abs < 100000000 ? "万" : "亿");
    }
    #endregion

    #region GameObject
    public static GameObject CreateGameObject(GameObject prefab, Transform parent)
    {
        return Object.Instantiate(prefab, parent);
    }

    public static T CreateGameObject<T>(GameObject prefab, Transform parent) where T : Component
    {
        return Object.Instantiate(prefab, parent).GetComponent<T>();
    }

    /// <summary>
    /// The copy is placed at the world position given, as Instantiate with a position does.
    /// </summary>
    public static T CreateGameObject<T>(GameObject prefab, Transform parent, Vector3 position) where T : Component
    {
        return Object.Instantiate(prefab, position, Quaternion.identity, parent).GetComponent<T>();
    }

    public static T CreateGameObject<T>(GameObject prefab, Vector3 position) where T : Component
    {
        return Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<T>();
    }
    #endregion
}

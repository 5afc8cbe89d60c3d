using UnityEngine.UI;

/// <summary>
/// A Slider under the name the panels use; only value is set.
/// </summary>
public class ProgressBar : Slider
{
}

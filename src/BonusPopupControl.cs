using Newtonsoft.Json;

/// <summary>
/// One text or button of a bonus popup, as bonus_all_info.json gives it: the localization key of
/// its text, its font size (0 keeps the prefab's) and its anchors (none keeps the prefab's
/// layout).
/// </summary>
public class BonusPopupControl
{
    [JsonProperty(PropertyName = "text")]
    public string Text;

    [JsonProperty(PropertyName = "size")]
    public int Size;

    [JsonProperty(PropertyName = "anchor")]
    public BonusAnchor Anchor;
}

using Newtonsoft.Json;

/// <summary>
/// Where a bonus popup control sits: the relative anchors of its four edges, as fractions of the
/// popup (0 = left or bottom edge, 1 = right or top).
/// </summary>
public class BonusAnchor
{
    [JsonProperty(PropertyName = "left")]
    public float Left;

    [JsonProperty(PropertyName = "right")]
    public float Right;

    [JsonProperty(PropertyName = "bottom")]
    public float Bottom;

    [JsonProperty(PropertyName = "top")]
    public float Top;
}

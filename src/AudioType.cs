/// <summary>
/// Members index AudioManager's sources, so their order is the array order.
/// </summary>
public enum AudioType { BGM, CheerLoop, Countdown, Game_Start };

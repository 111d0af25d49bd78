/// <summary>
/// Lists four color channels as selectable values: R, G, B and A.
/// </summary>
public enum RTPColorChannels { R, G, B, A };

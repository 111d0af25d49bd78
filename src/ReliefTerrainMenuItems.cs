/// <summary>
/// Four top-level menu sections, from Details to GeneralSettings.
/// </summary>
public enum ReliefTerrainMenuItems { Details, Control, CombinedTextures, GeneralSettings }

/// <summary>
/// Four derived texture kinds: atlasing, heightmaps, bumpmaps and global normal.
/// </summary>
public enum ReliefTerrainDerivedTexturesItems { Atlasing, Heightmaps, Bumpmaps, Globalnormal }

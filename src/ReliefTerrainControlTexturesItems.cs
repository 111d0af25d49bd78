/// <summary>
/// Three control texture sections: Compose, Acquire and Controlmaps.
/// </summary>
public enum ReliefTerrainControlTexturesItems { Compose, Acquire, Controlmaps }

/// <summary>
/// Ten settings sections, declared from MainSettings through Water to Reflections.
/// </summary>
public enum ReliefTerrainSettingsItems { MainSettings, UVblend, GlobalColor, GlobalNormal, Superdetail, POMSettings, VerticalTex, Snow, Water, Reflections }

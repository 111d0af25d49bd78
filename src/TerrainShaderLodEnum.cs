/// <summary>
/// Four shader level-of-detail choices: POM, PM, SIMPLE and CLASSIC.
/// </summary>
public enum TerrainShaderLod { POM, PM, SIMPLE, CLASSIC }

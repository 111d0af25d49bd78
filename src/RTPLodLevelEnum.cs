/// <summary>
/// Five level-of-detail choices, declared from POM_SoftShadows down to SIMPLE.
/// </summary>
public enum RTPLodLevel { POM_SoftShadows, POM_HardShadows, POM_NoShadows, PM, SIMPLE }

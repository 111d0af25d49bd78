/// <summary>
/// Lists four fog choices: Exponential, Exp2, Linear and None.
/// </summary>
public enum RTPFogType {
  Exponential,
  Exp2,
  Linear,
  None
}

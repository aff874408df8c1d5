/// <summary>
/// The four audio mixer groups whose volumes AudioManager reads and sets.
/// </summary>
public enum MixerGroup { SFX, Music, Ambience, Master }

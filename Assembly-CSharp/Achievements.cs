/// <summary>
/// Twelve achievement identifiers: five level ones, five Wilson ones, WilsonAll and GoneFishing.
/// </summary>
public enum Achievements { Level1, Level2, Level3, Level4, Level5, Wilson1, Wilson2, Wilson3, Wilson4, Wilson5, WilsonAll, GoneFishing }

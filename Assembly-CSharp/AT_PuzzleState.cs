/// <summary>
/// Lists three puzzle phases, declared as starting, playing, then finished.
/// </summary>
enum AT_PuzzleState { Starting, Playing, Finished}

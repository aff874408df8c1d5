/// <summary>
/// Values follow declaration order; the spelling Reciever must be kept in any code that names it.
/// </summary>
public enum TH_TotemType { Single, ConnectingSender, ConnectingReciever }

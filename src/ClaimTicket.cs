/// <summary>
/// Holds a ticket's number and claimed flag; both start at defaults and are settable without
/// checks.
/// </summary>
public class ClaimTicket {
    private int ticketNumber;
    private bool claimed;
    public int number { get => ticketNumber; set => ticketNumber = value; }
    public bool isClaimed { get => claimed; set => claimed = value; }
}

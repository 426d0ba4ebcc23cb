/*
 * Tests Messenger's static event table directly. Broadcast calls every listener added under a
 * name, removing the last listener deletes the name, and Cleanup clears the whole table.
 */
using Xunit;

[Collection("in-process")]
public class MessengerTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so these counters start at zero every time.
    /// </summary>
    int first;
    int second;

    void First()
    {
        first++;
    }

    void Second()
    {
        second++;
    }

    [Fact]
    public void BroadcastCallsEveryListener()
    {
        // Each test uses its own event name because eventTable is static and shared with other
        // tests.
        Messenger.AddListener("m_both", First);
        Messenger.AddListener("m_both", Second);
        Messenger.Broadcast("m_both");
        Assert.Equal((1, 1), (first, second));
    }

    [Fact]
    public void RemovingTheLastListenerDropsTheEvent()
    {
        Messenger.AddListener("m_remove", First);
        Messenger.AddListener("m_remove", Second);
        Messenger.RemoveListener("m_remove", First);
        Messenger.Broadcast("m_remove");
        Assert.Equal((0, 1), (first, second));
        Messenger.RemoveListener("m_remove", Second);
        // After the last removal, the name itself is gone from eventTable.
        Assert.False(Messenger.eventTable.ContainsKey("m_remove"));
    }

    [Fact]
    public void CleanupEmptiesTheTable()
    {
        Messenger.AddListener("m_cleanup", First);
        Messenger.Cleanup();
        Assert.Empty(Messenger.eventTable);
    }
}

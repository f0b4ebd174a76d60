using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void DelayTimerFiresOnlyAfterItsTimeAndARemovedOneNever()
    {
        int fired = 0, removedFired = 0;
        TimerManager timers = TimerManager.Instance;
        Assert.True(timers.AddDelayTimer("core-test", 1f, () => fired++));
        Assert.True(timers.AddDelayTimer("core-test-removed", 0.5f, () => removedFired++));
        Assert.False(timers.AddDelayTimer("core-test", 1f, () => fired++));
        timers.DestroyTimer("core-test-removed");

        GameHost.Frames(25);
        Assert.Equal(0, fired);

        GameHost.Frames(10);
        Assert.Equal(1, fired);
        GameHost.Frames(40);
        Assert.Equal(1, fired);
        Assert.Equal(0, removedFired);
    }

    [Fact]
    public void ATimerAddedByAFiringOneRunsAndTheFiringOneFiresOnce()
    {
        int fired = 0, addedFired = 0;
        TimerManager timers = TimerManager.Instance;
        timers.AddDelayTimer("core-test-adder", 0.1f, () => { fired++; timers.AddDelayTimer("core-test-added", 0.1f, () => addedFired++); });
        GameHost.Frames(20);
        Assert.Equal(1, fired);
        Assert.Equal(1, addedFired);
    }
}

/*
 * Custom action-list step whose Run returns 0 without any other work, and whose Skip calls Run.
 */
using AC;

public class RateUsWindowOpen : Action
{
    public override ActionCategory Category => ActionCategory.Custom;

    public override string Title => "Rate Us Window Open";

    public override string Description => "Open a rate us window on touch";

    public override float Run()
    {
        return 0;
    }

    public override void Skip()
    {
        Run();
    }
}

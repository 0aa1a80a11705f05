/*
 * Custom action-list step that calls Load on the PlatformManager singleton and returns 0.
 */
using AC;
using Base;
using Systems.Platforms;

public class PlatformLoad : Action
{
    public override ActionCategory Category => ActionCategory.Custom;

    public override string Title => "Load Platform";

    public override string Description => "Load platform";

    public override float Run()
    {
        GenericSingleton<PlatformManager>.Instance.Load();
        return 0;
    }

    public override void Skip()
    {
        // Skipping still performs the load by calling Run.
        Run();
    }
}

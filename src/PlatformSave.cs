/*
 * Custom action-list step that calls Save on the PlatformManager singleton and returns 0.
 */
using AC;
using Base;
using Systems.Platforms;

public class PlatformSave : Action
{
    public override ActionCategory Category => ActionCategory.Custom;

    public override string Title => "Save Platform";

    public override string Description => "Save Platform";

    public override float Run()
    {
        GenericSingleton<PlatformManager>.Instance.Save();

        return 0;
    }

    public override void Skip()
    {
        // Skipping still performs the save by calling Run.
        Run();
    }
}

/*
 * Runs the inherited RunActionLists once, when Unity calls Start.
 */
using AC;

public class ActionListUnityStarter : ActionListStarter
{
    void Start()
    {
        RunActionLists();
    }
}

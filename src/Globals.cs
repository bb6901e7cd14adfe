/// <summary>
/// Values shared by the scripts: the build indexes of the scenes they load by name.
/// </summary>
public static class Globals
{
    public enum SceneIndex { MAIN_MENU = 1, CREDITS = 3 }
}

/// <summary>
/// GameManager.DragState values; a swipe stores 1 for a round panel turned to its best trio.
/// </summary>
public enum DragStates { NotDragging = 0 }

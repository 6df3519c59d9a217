/// <summary>
/// Shared enums plus the delegate signature matching notification handlers such as NextGame.
/// </summary>
public enum AnimationType
{
    keepQuiet = 0,
}

public delegate void EventListenerDelegate(NotifyEvent evt);

public enum FoodType
{
    healthy = 0,
    unhealthy = 1,
}

public enum MoveType
{
    left = 0,
    right = 1,
    up = 2,
    down = 3,
    rotateRight = 4,
    rotateLeft = 5,
    leftRight = 6,
    press = 7,
}

/*
 * Animates a UI tile that bounces around a screen-derived box while spinning, advancing in fixed
 * time steps. Start computes the outer bounce box and an inner centre box, then CreateNewSpinner
 * picks a random tile face, direction and collision quota. On each step, CheckCollisions reflects
 * the direction off the outer walls before UpdateTransforms moves and rotates the tile. Once the
 * quota is reached and the tile sits inside the inner box, a fresh random spinner replaces it.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class TileSpinner : MonoBehaviour
{
    public const float SpinPace = 0.025f;
    public const float SpinIncremement = 10f;
    public const float DeltaMovement = 10f;

    private float LastTime = 0f;
    private Vector2 Direction;
    private int xDir;
    private int yDir;
    private int MaxCollisions;
    private int TotalCollisions;
    private int SpinDir;
    private float Spin;
    private float HalfWidth;
    private float HalfHeight;
    private float InflectionAngle;
    private Vector2 _outerContainerUL;
    private Vector2 _outerContainerLR;
    private Vector2 _innerContainerUL;
    private Vector2 _innerContainerLR;

    // Start is called before the first frame update
    void Start()
    {
        LastTime = Time.time;
        RectTransform MyRect = GetComponent<RectTransform>();
        HalfWidth = MyRect.rect.width / 2f;
        HalfHeight = MyRect.rect.height / 2f;

        // The playing field is centred and covers 90% of screen width and 97% of its height. The
        // outer box spans the field's full width and 10% to 87.5% of its height; the inner box
        // spans 40–60% of the width and 30–80% of the height.
        int PlayingFieldWidth = (int)(Screen.width * 0.9f);
        int PlayingFieldHeight = (int)(Screen.height * 0.97f);

        int OuterULX = (Screen.width - PlayingFieldWidth) / 2;
        int OuterULY = (Screen.height - PlayingFieldHeight) / 2;

        _outerContainerUL = new Vector2(OuterULX, OuterULY + PlayingFieldHeight * 0.1f);
        _outerContainerLR = new Vector2(OuterULX + PlayingFieldWidth, OuterULY + PlayingFieldHeight * 0.875f);
        _innerContainerUL = new Vector2(OuterULX + PlayingFieldWidth * 0.4f, OuterULY + PlayingFieldHeight * 0.3f);
        _innerContainerLR = new Vector2(OuterULX + PlayingFieldWidth * 0.6f, OuterULY + PlayingFieldHeight * 0.8f);

        // This is the angle of the outer box's diagonal, which is compared with the launch angle
        // to choose the initial spin direction.
        InflectionAngle = Mathf.Atan2(_outerContainerLR.y - _outerContainerUL.y, _outerContainerLR.x - _outerContainerUL.x);

        CreateNewSpinner();
    }

    // Update is called once per frame
    void Update()
    {
        float CurrentTime = Time.time;
        float Diff = Mathf.Abs(CurrentTime - LastTime);

        // Steps only every SpinPace seconds, so speed is set per step rather than per frame.
        if (Diff >= SpinPace)
        {
            LastTime = CurrentTime;
            CheckCollisions();
            UpdateTransforms();
        }
    }

    private void CreateNewSpinner()
    {
        System.Random Rnd = new System.Random();
        int Diggitt1 = Rnd.Next(6) + 1;
        int Diggitt2 = Rnd.Next(6) + 1;
        int Diggitt3 = Rnd.Next(6) + 1;

        Ellitt RndEllitt = new Ellitt(Diggitt1, Diggitt2, Diggitt3);
        RndEllitt.Select();

        // The launch angle lies between 0.33 and 1.0 of π/4, roughly 15° to 45° from horizontal.
        float Angle = (Mathf.PI / 4f) * ((float)Rnd.NextDouble() * 0.67f + 0.33f);
        xDir = (Rnd.Next(2) * 2) - 1;
        yDir = (Rnd.Next(2) * 2) - 1;

        GetComponent<Image>().sprite = SkibbittTileManager.GetSkibbittTile(RndEllitt);

        // The vector's length is DeltaMovement, and its y component is negated relative to yDir.
        Direction = new Vector2(DeltaMovement * xDir * Mathf.Cos(Angle), -DeltaMovement * yDir * Mathf.Sin(Angle));
        SpinDir = xDir * yDir;

        if (Angle > InflectionAngle)
            SpinDir = -1 * SpinDir;

        transform.position = new Vector3((_outerContainerLR.x - _outerContainerUL.x) / 2f, (_outerContainerLR.y - _outerContainerUL.y) / 2f, 0f);

        // Allows between 6 and 17 wall hits before the tile may be replaced.
        MaxCollisions = Rnd.Next(12) + 6;
        TotalCollisions = 0;
    }

    private void CheckCollisions()
    {
        float XPos = transform.position.x;
        float YPos = transform.position.y;

        // Tests the position after the next move, so the tile turns before its edge crosses a
        // wall.
        float XPosNext = XPos + Direction.x;
        float YPosNext = YPos + Direction.y;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Shifts only the copy used by the inner-box test below, and only in the Windows
            // editor.
            YPos = YPos + _outerContainerUL.y;
        }

        float OuterULX = _outerContainerUL.x;
        float OuterULY = _outerContainerUL.y;
        float OuterLRX = _outerContainerLR.x;
        float OuterLRY = _outerContainerLR.y;

        // Each wall flips one axis and sets the spin from the other axis. Hitting a corner can
        // count two collisions in one step.
        if (XPosNext + HalfWidth > OuterLRX)
        {
            xDir = -1 * xDir;
            Direction.x = -1f * Direction.x;
            SpinDir = yDir;
            TotalCollisions++;
        }

        if (XPosNext - HalfWidth < OuterULX)
        {
            xDir = -1 * xDir;
            Direction.x = -1f * Direction.x;
            SpinDir = -1 * yDir;
            TotalCollisions++;
        }

        if (YPosNext + HalfHeight > OuterLRY)
        {
            yDir = -1 * yDir;
            Direction.y = -1f * Direction.y;
            SpinDir = xDir;
            TotalCollisions++;
        }

        if (YPosNext - HalfHeight < OuterULY)
        {
            yDir = -1 * yDir;
            Direction.y = -1f * Direction.y;
            SpinDir = -1 * xDir;
            TotalCollisions++;
        }

        if (TotalCollisions >= MaxCollisions)
        {
            float InnerULX = _innerContainerUL.x;
            float InnerULY = _innerContainerUL.y;
            float InnerLRX = _innerContainerLR.x;
            float InnerLRY = _innerContainerLR.y;

            // The tile's centre must lie inside the inner box shrunk by half the tile size, so the
            // whole tile is within it.
            if (XPos >= InnerULX + HalfWidth && XPos <= InnerLRX - HalfWidth && YPos >= InnerULY + HalfHeight && YPos <= InnerLRY - HalfHeight)
            {
                CreateNewSpinner();
            }
        }
    }

    private void UpdateTransforms()
    {
        RectTransform MyRect = GetComponent<RectTransform>();
        MyRect.transform.position = MyRect.transform.position + new Vector3(Direction.x, Direction.y, 0f);

        Spin = SpinDir * SpinIncremement;
        transform.Rotate(0f, 0f, Spin);
    }
}

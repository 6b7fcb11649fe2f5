using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One game control button (up, down, left, right). A press (Unity's pointer down) reaches the
/// game's left, right, jump or stomp, unless the button is locked; the release of the up button
/// ends a held jump. Its image is opaque at the start of a game and faded once in game.
/// </summary>
public class Controls : MonoBehaviour
{
    public enum Direction { Left, Right, Up, Down }

    public Direction direction;
    public float inGameAlpha = 0.3f;

    GameController _gc;
    bool _isPressed;
    bool _isInGame;
    bool _isLockedForTuto;

    public bool IsLocked { get; set; }

    /// <summary>
    /// Unlocking a button for a tutorial step also lifts the lock its last press left.
    /// </summary>
    public bool IsLockedForTuto
    {
        get { return _isLockedForTuto; }
        set
        {
            _isLockedForTuto = value;
            if (!value) IsLocked = false;
        }
    }

    public bool IsInGame
    {
        get { return _isInGame; }
        set
        {
            _isInGame = value;
            Image image = GetComponent<Image>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, value ? inGameAlpha : 1f);
        }
    }

    void Awake()
    {
        _gc = GameObject.Find("canvas_game_2").GetComponent<GameController>();
    }

    public void OnPointerDown()
    {
        if (IsLocked || IsLockedForTuto) return;
        _isPressed = true;
        switch (direction)
        {
        case Direction.Left:
            _gc.LeftClick();
            break;
        case Direction.Right:
            _gc.RightClick();
            break;
        case Direction.Up:
            _gc.JumpClick();
            break;
        case Direction.Down:
            _gc.StompClick();
            break;
        }
    }

    public void OnPointerUp()
    {
        if (_isPressed && direction == Direction.Up) _gc.StopJump();
        _isPressed = false;
    }
}

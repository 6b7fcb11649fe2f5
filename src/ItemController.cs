using UnityEngine;

/// <summary>
/// One spawned item: a creature, a coin or a bonus crossing the screen.
/// The model, in pixels (nothing is drawn): the five supports stand at x = lane * LaneWidth (lanes 0
/// to 4) on the ground, y = 0. A horizontal item starts on the ground SideDistance off the middle
/// lane on its side (-1 left, 1 right) and walks across to the other side; a vertical one starts at
/// y = Top above its lane and falls. Each moves speed * Time.deltaTime a frame while IsMoving; a coin
/// in GameController.coins flies to the player instead while the magnet is on. It meets the player
/// once: a horizontal one when it comes within half a lane of the player's x (or goes past it), a
/// vertical one in the player's lane when it comes down to the player's height. Past the other side
/// or below the ground it is finished. The distances fit the tutorial's timings: a creature there
/// reaches the player a little after the step that asks for the jump.
/// </summary>
public class ItemController : MonoBehaviour
{
    public const float LaneWidth = 100f;
    public const float SideDistance = 1500f;
    public const float Top = 1400f;
    public const float MagnetSpeed = 2000f;

    /// <summary>
    /// Shown while the tutorial points at this item.
    /// </summary>
    public GameObject highlight;

    GameController _gc;
    PlayerController _player;
    ItemDirection _direction;
    int _line;
    int _side;
    int _speed;
    bool _hasMet;
    float _lastDeltaX;

    public ItemType ItemType { get; private set; }
    public bool IsFinished { get; private set; }
    public bool IsCollected { get; private set; }
    public bool IsMoving { get; set; }

    public bool IsTutorial
    {
        get { return highlight.activeSelf; }
        set { highlight.SetActive(value); }
    }

    public void Initialization(ItemType type, ItemDirection direction, int line, int side, int speed)
    {
        _gc = GameObject.Find("canvas_game_2").GetComponent<GameController>();
        _player = _gc.playerObject.GetComponent<PlayerController>();
        ItemType = type;
        _direction = direction;
        _line = line;
        _side = side;
        _speed = speed;
        IsMoving = true;

        if (direction == ItemDirection.Horizontal)
            transform.position = new Vector3(2 * LaneWidth + side * SideDistance, 0f, 0f);
        else
            transform.position = new Vector3(line * LaneWidth, Top, 0f);
        _lastDeltaX = transform.position.x - _player.transform.position.x;
    }

    void Update()
    {
        if (IsFinished || !IsMoving) return;

        Vector3 position = transform.position;
        Vector3 player = _player.transform.position;
        bool meets, gone = false;
        if (_player.isUsingMagnet && _gc.coins.Contains(gameObject))
        {
            position.x = Toward(position.x, player.x, MagnetSpeed * Time.deltaTime);
            position.y = Toward(position.y, player.y, MagnetSpeed * Time.deltaTime);
            meets = Mathf.Abs(position.x - player.x) <= LaneWidth / 2 && Mathf.Abs(position.y - player.y) <= LaneWidth / 2;
        }
        else if (_direction == ItemDirection.Horizontal)
        {
            position.x -= _side * _speed * Time.deltaTime;
            float deltaX = position.x - player.x;
            meets = Mathf.Abs(deltaX) <= LaneWidth / 2 || deltaX * _lastDeltaX < 0;
            _lastDeltaX = deltaX;
            gone = _side * (position.x - 2 * LaneWidth) < -SideDistance;
        }
        else
        {
            position.y -= _speed * Time.deltaTime;
            meets = _line == _player.Lane && position.y <= player.y;
            gone = position.y < -LaneWidth;
        }
        transform.position = position;

        if (meets && !_hasMet)
        {
            _hasMet = true;
            _player.Meet(this);
        }
        else if (gone)
        {
            Finish(false);
        }
    }

    void OnDestroy()
    {
        if (ItemType == ItemType.BonusMagnet && _gc) _gc.isMagnetOnScreen = false;
    }

    /// <summary>
    /// Takes the item off the screen; with its points, the player takes what it is worth.
    /// </summary>
    public void Break(bool withPoints)
    {
        if (IsFinished) return;
        Finish(withPoints);
        if (withPoints) _player.Take(ItemType);
    }

    void Finish(bool collected)
    {
        IsFinished = true;
        IsCollected = collected;
        Destroy(gameObject);
    }

    static float Toward(float from, float to, float step)
    {
        return from < to ? System.Math.Min(from + step, to) : System.Math.Max(from - step, to);
    }
}

using UnityEngine;

/// <summary>
/// The player (game_player). It stands on one of the five supports (Lane 0 to 4, at the
/// ItemController model's x = lane * LaneWidth, ground y = 0), steps one support left or right,
/// jumps JumpHeight up (twice at most before landing) for jumpDuration, or up to holdJumpDuration
/// while the press is held, and stomps: down at once, and hitting what it lands on for
/// stompDuration. Items call Meet when they reach it. Standing on a hidden support makes it fall.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public const float JumpHeight = 200f;

    public float jumpDuration = 0.8f;
    public float holdJumpDuration = 1.2f;
    public float stompDuration = 0.3f;
    public GameObject prefabShield;
    public GameObject prefabMagnet;

    public bool isUsingMagnet;

    public int Score { get; set; }
    public int Lane { get; private set; }

    public bool IsInAir
    {
        get { return _airTime >= 0; }
    }

    GameController _gc;
    CharacterAnimController _anim;
    BonusShieldController _shield;
    int _coins;
    int _jumps;
    float _airTime = -1;
    float _stompTime;
    bool _isDead;

    void Awake()
    {
        _gc = GameObject.Find("canvas_game_2").GetComponent<GameController>();
        _anim = GetComponentInChildren<CharacterAnimController>();
        Reset(false);
    }

    void Update()
    {
        if (_isDead || !_gc.IsStarted || _gc.IsEnded || _gc.IsPaused) return;

        if (_stompTime > 0 && (_stompTime -= Time.deltaTime) <= 0) _anim.Play("idle");

        if (IsInAir)
        {
            _airTime += Time.deltaTime;
            // IsJumping is 1 while the jump button is held, 2 once released.
            if (_airTime >= (_gc.IsJumping == 1 ? holdJumpDuration : jumpDuration)) Land();
        }
        else if (!_gc.IsSupportIdActive(Lane))
        {
            Lose();
        }
    }

    /// <summary>
    /// A new game (score and coins back to 0) or a revive: alive, on the middle support, no bonus.
    /// </summary>
    public void Reset(bool revive)
    {
        if (!revive)
        {
            Score = 0;
            _coins = 0;
        }
        _isDead = false;
        Lane = 2;
        CancelInvoke("EndFurryMode");
        if (_shield) Destroy(_shield.gameObject);
        _shield = null;
        BonusMagnetController magnet = GetComponentInChildren<BonusMagnetController>();
        if (magnet) Destroy(magnet.gameObject);
        isUsingMagnet = false;
        Land();
    }

    public void MoveLeft(bool isTutorial)
    {
        Move(-1);
    }

    public void MoveRight(bool isTutorial)
    {
        Move(1);
    }

    public void Jump()
    {
        if (_isDead || _jumps >= 2) return;
        _jumps++;
        _airTime = 0;
        _stompTime = 0;
        Place();
        _anim.Play("jump");
    }

    public void Stomp()
    {
        if (_isDead) return;
        Land();
        _stompTime = stompDuration;
        _anim.Play("stomp");
    }

    public void Attack(int direction)
    {
        _anim.Face(direction);
    }

    public void AttackCollision(ItemType type, Vector3 position)
    {
        _anim.Face(position.x < transform.position.x ? -1 : 1);
    }

    /// <summary>
    /// An item reached the player. A Panda dies under a player in the air and kills one on the
    /// ground; a PandaDown dies only under a stomp and kills otherwise; a PandaBad cannot die and
    /// kills a player on the ground; a PandaFurry, coins and bonuses are always taken.
    /// </summary>
    public void Meet(ItemController item)
    {
        if (_isDead) return;
        switch (item.ItemType)
        {
        case ItemType.Panda:
            if (IsInAir) item.Break(true);
            else Hit(item);
            break;
        case ItemType.PandaDown:
            if (_stompTime > 0) item.Break(true);
            else Hit(item);
            break;
        case ItemType.PandaBad:
            if (!IsInAir) Hit(item);
            break;
        default:
            item.Break(true);
            break;
        }
    }

    /// <summary>
    /// What a taken item is worth: a kill, coins or a bonus.
    /// </summary>
    public void Take(ItemType type)
    {
        switch (type)
        {
        case ItemType.Coin:
            AddCoins(1);
            break;
        case ItemType.CoinX2:
            AddCoins(2);
            break;
        case ItemType.Coin2:
            AddCoins(_gc.DiamondPointValue);
            break;
        case ItemType.BonusShield:
            if (!_shield) _shield = AddBonus(prefabShield).GetComponent<BonusShieldController>();
            break;
        case ItemType.BonusMagnet:
            if (!isUsingMagnet)
            {
                isUsingMagnet = true;
                AddBonus(prefabMagnet);
            }
            break;
        case ItemType.BonusFever:
            _gc.LaunchFeverMode();
            break;
        case ItemType.BonusFurry:
            _gc.LaunchFurryMode();
            Invoke("EndFurryMode", _gc.FurryModeDuration);
            break;
        default:
            Score++;
            EventManager.AddScore(1);
            _gc.UpdateScore(1);
            _gc.UpdateCreateItemDatas(Score);
            _gc.AddValueForMission(1, 1);
            break;
        }
    }

    void Move(int direction)
    {
        if (_isDead) return;
        Lane = Mathf.Clamp(Lane + direction, 0, _gc.supports.Length - 1);
        Place();
        _anim.Face(direction);
    }

    void Land()
    {
        _airTime = -1;
        _jumps = 0;
        Place();
        _anim.Play("idle");
    }

    void Place()
    {
        transform.position = new Vector3(Lane * ItemController.LaneWidth, IsInAir ? JumpHeight : 0f, 0f);
    }

    void Hit(ItemController item)
    {
        if (_shield)
        {
            _shield.Break();
            _shield = null;
            item.Break(false);
        }
        else
        {
            Lose();
        }
    }

    void Lose()
    {
        _isDead = true;
        _anim.Play("dead");
        _gc.LoseGame(Score, _coins);
    }

    void AddCoins(int value)
    {
        _coins += value;
        EventManager.AddCoin(value);
        _gc.AddValueForMission(2, value);
    }

    GameObject AddBonus(GameObject prefab)
    {
        GameObject bonus = Instantiate(prefab);
        bonus.transform.SetParent(transform);
        bonus.transform.position = transform.position;
        return bonus;
    }

    void EndFurryMode()
    {
        _gc.StopFurryMode(true);
    }
}

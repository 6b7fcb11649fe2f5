using UnityEngine;

/// <summary>
/// One piece of a broken shield or magnet: thrown sideways (sens * dx) and up (dy) in pixels a
/// second, spinning dr degrees a second, it falls and is removed once Fall below where it started.
/// </summary>
public class DeadController : MonoBehaviour
{
    public const float Gravity = 4000f;
    public const float Fall = 2000f;

    /// <summary>
    /// The pieces' sprites, by id.
    /// </summary>
    public Sprite[] shieldPieces;
    public Sprite[] magnetPieces;

    Vector3 _speed;
    float _spin;
    float _angle;
    float _bottom;

    public void InitWithValues(DeadType deadType, int sens, int dx, int dy, int dr, int id)
    {
        GetComponentInChildren<SpriteRenderer>().sprite = (deadType == DeadType.Shield ? shieldPieces : magnetPieces)[id];
        _speed = new Vector3(sens * dx, dy, 0f);
        _spin = sens * dr;
        _bottom = transform.position.y - Fall;
    }

    void Update()
    {
        _speed.y -= Gravity * Time.deltaTime;
        transform.position = transform.position + _speed * Time.deltaTime;
        _angle += _spin * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0f, 0f, _angle);
        if (transform.position.y < _bottom) Destroy(gameObject);
    }
}

using UnityEngine;

/// <summary>
/// Starts full at maxHealth; projectiles take it down and a reset fills it again.
/// </summary>
public class Health : MonoBehaviour
{
    [SerializeField] private float maxHealth = 20f;

    private float _health;

    void Awake()
    {
        _health = maxHealth;
    }

    public float GetHealth()
    {
        return _health;
    }

    public void Damage(float damage)
    {
        _health -= damage;
    }

    public void ResetHealth()
    {
        _health = maxHealth;
    }
}

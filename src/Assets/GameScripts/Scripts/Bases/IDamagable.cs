/// <summary>
/// Contract for objects that take damage, optionally from a sender, and report current and maximum
/// HP.
/// </summary>
public interface IDamagable {
    void TakeDamage(float value);
    void TakeDamage(float value, IDamagable sender);
    float GetCurrentHP();
    float GetMaxHP();
}

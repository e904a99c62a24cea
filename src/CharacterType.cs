/// <summary>
/// Lists three character kinds; an unset CharacterType value defaults to Customer, which is zero.
/// </summary>
public enum CharacterType
{
    Customer,
    Chef,
    Worker
}

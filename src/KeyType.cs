// Key colours as Key.KeyType and the play state's key slots number them.
public enum KeyType
{
    Gold = 0,
    Silver = 1,
    Bronze = 2,
}

// Key kinds for effects and door locks; a door's lock type counts the same way, and the rainbow key opens any lock.
public enum KeyType2
{
    GoldKey = 0,
    SliverKey = 1,
    BronzeKey = 2,
    RainbowKey = 3,
}

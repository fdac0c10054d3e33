// Which of a key effect's variants FXFactory.CreateKeyEffect makes: the world sprite or the UI sprite.
public enum CharacterSpriteType
{
    Sprite = 0,
    UISprite = 1,
}

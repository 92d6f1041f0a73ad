// The later "Maf" name of FenvotroSpriteAnimation.
public class MafSpriteAnimation : FenvotroSpriteAnimation {}

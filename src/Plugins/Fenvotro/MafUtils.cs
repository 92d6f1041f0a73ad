// The later "Maf" name of FenvotroUtils.
public class MafUtils : FenvotroUtils {}

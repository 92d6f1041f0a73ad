// The later "Maf" name of FenvotroEncrypt.
public class MafEncrypt : FenvotroEncrypt {}

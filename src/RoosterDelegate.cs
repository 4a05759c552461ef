/// <summary>Computes the number a rooster badge shows.</summary>
public delegate int RoosterDelegate();

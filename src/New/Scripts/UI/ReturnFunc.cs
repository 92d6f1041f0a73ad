// Callback of a popup button (OK / cancel).
public delegate void ReturnFunc();

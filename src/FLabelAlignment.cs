// Alignment when blitting text
public enum FLabelAlignment { Center, Left, Right, Custom }

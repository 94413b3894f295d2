/// <summary>
/// Three fruits, valued 0 to 2; tests cycle them modulo three.
/// </summary>
public enum ControllableFruit
{
    Pineapple,
    Pear,
    Banana
}

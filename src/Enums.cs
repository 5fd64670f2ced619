/// <summary>
/// AlviNia.Enums under the name most files use it by.
/// </summary>
public class Enums : AlviNia.Enums
{
}

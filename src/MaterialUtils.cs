public class MaterialUtils
{
}

public class ConfigUtils
{
}

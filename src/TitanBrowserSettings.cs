public class TitanBrowserSettings
{
}

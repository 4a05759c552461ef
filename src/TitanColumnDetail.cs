public class TitanColumnDetail
{
}

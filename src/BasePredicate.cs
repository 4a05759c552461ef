public class BasePredicate
{
}

public class Requirements
{
}

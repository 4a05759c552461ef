public class RequirementContext
{
}

public class RequirementActionResult
{
}

/*
 * A single validation message holding text, empty by default.
 */
namespace Priberex.DddInfrastructure.Validation;

public class Message
{
    public string Text { get; set; } = string.Empty;
}

/// <summary>
/// Shared namespace that several scripts import.
/// </summary>
namespace Common
{
}

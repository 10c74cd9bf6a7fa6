// Stand-in for the DOTween package: Spinner.cs imports its namespace and uses none of it.
namespace DG.Tweening
{
}

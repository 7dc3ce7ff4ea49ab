// Stand-in for DOTween, which the tutorials only import.
namespace DG.Tweening
{
	internal static class DOTween
	{
	}
}

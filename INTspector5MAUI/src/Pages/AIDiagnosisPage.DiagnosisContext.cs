/*
 * Nests a private sealed class with no fields, holding only an empty constructor.
 */
using Microsoft.Maui.Controls;
namespace INTspector5MAUI.Pages;

public partial class AIDiagnosisPage : ContentPage
{
	private sealed class DiagnosisContext
	{
		public DiagnosisContext()
		{
		}
	}
}

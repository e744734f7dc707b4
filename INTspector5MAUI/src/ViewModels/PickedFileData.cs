/*
 * Holds a picked file's name with its content buffered in a MemoryStream.
 */
namespace INTspector5MAUI.ViewModels;

public sealed record PickedFileData(string FileName, System.IO.MemoryStream Data);

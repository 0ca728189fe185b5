// Stand-in for Unity's UI text: see UnityEngine.cs.
namespace UnityEngine.UI;

public class Text : Object
{
    public string text;
}

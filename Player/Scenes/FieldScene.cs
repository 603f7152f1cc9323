// The Field scene, as its Unity scene file would hold it.
public static partial class Scenes
{
    public static void Field()
    {
    }
}

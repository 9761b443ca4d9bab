// Stand-in for the program's hidden-string helper. A.b.av(N) gives back an opaque key made from N
// alone (it decodes nothing), the same for every call, so rows and XML written through these keys
// come back through the same keys.
public static class A
{
    public static class b
    {
        public static string av(int index)
        {
            return "av" + index;
        }
    }
}

/* Stand-in for the native PlusLib.dll that 调用C函数 (002_DemoStrategy/src/____/__C__.cs) imports. */

#ifdef _WIN32
#define PLUSLIB_API __declspec(dllexport)
#else
#define PLUSLIB_API __attribute__((visibility("default")))
#endif

/* Running sum: Z[i] = n[0] + ... + n[i] for i in [0, N). Z is filled in place. */
PLUSLIB_API void test(int N, const double* n, double* Z)
{
    double sum = 0.0;
    int i;
    for (i = 0; i < N; i++)
    {
        sum += n[i];
        Z[i] = sum;
    }
}

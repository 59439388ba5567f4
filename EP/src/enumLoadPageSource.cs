/*
 * Page load sources; LoadingBuffer is zero, PageRing one, NewLoading two.
 */
namespace EP
{
    public enum enumLoadPageSource 
    { 
        LoadingBuffer =0, 
        PageRing,
        NewLoading 
    }
}

/*
 * The axis VertexColor's gradient runs along: X projects each vertex with the sine on x and the
 * cosine on y, Y swaps the two axes.
 */
public enum gradientDirection
{
    X,
    Y
}

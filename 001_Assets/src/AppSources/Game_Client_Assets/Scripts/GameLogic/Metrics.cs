namespace Metrics
{
}

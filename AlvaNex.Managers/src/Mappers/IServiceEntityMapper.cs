namespace AlvaNex.Managers.Abstractions
{
    /// <summary>
    /// Maps between contracts, data objects, local data, entities and page models.
    /// </summary>
    public interface IServiceEntityMapper
    {
        TDestination Map<TSource, TDestination>(TSource value);

        TDestination Map<TDestination>(object value);
    }
}

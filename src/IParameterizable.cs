/// <summary>
/// A block with a parameter choice: the index into its parameter type's choice list.
/// </summary>
public interface IParameterizable
{
    int parameterIndex { get; set; }

    CSParameterType parameterType { get; set; }

    void SetParameterByIndex(int index);
}

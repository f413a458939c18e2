/*
 * Sequence model that also carries a command type, as CSPatrolModel sets.
 */
using Newtonsoft.Json;

public class CSSubroutineModel : CSSequenceModel
{
    public CSCommandType commandType;
}

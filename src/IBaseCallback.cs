/// <summary>
/// Declares two parameterless methods, Run and FinishCallback, for implementers to provide.
/// </summary>
public interface IBaseCallback
{
    void FinishCallback();
    void Run();
}

/// <summary>
/// Five named animal values, declared in lowercase.
/// </summary>
public enum EAnimals { cowy, lisa, billy, bobby, elliot };

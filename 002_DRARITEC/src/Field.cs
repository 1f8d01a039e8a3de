/// <summary>
/// Wraps a string so that ToString returns exactly the parameter it was given.
/// </summary>
public class Field {
  private readonly string parameter;

  public Field(string parameter) {
    this.parameter = parameter;
  }

  public override string ToString() {
    return parameter;
  }
}

using RentaTec.DataAccessLayer;
using Xunit;

public class SmokeTest
{
    [Fact]
    public void DatabaseOpens()
    {
        Environment.SetEnvironmentVariable("SYLATOR_DATA", Path.Combine(Path.GetTempPath(), "smoke" + Guid.NewGuid().ToString("N")));
        Assert.Equal(0, new EncryptedMessage(Database.Singleton).MaxId);
    }
}

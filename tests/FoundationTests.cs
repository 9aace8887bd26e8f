/*
 * Checks that RelayCommand hands Execute's parameter to its action and that a null action makes
 * Execute do nothing rather than throw.
 */
using MainFrame.Foundation;
using Xunit;

namespace Tests
{
    public class FoundationTests
    {
        [Fact]
        public void RelayCommandRunsItsActionAndToleratesNone()
        {
            object seen = null;
            new RelayCommand(p => seen = p).Execute(5);
            Assert.Equal(5, seen);
            new RelayCommand(null).Execute(1);
        }
    }
}

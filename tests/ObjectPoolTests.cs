using Xunit;

public class ObjectPoolTests
{
	[Fact]
	public void RentGivesPooledOrNewAndReturnDropsNull()
	{
		ObjectPool<object> pool = new ObjectPool<object>(1);
		object pooled = pool.Rent();
		object fresh = pool.Rent();
		Assert.NotNull(fresh);
		Assert.NotSame(pooled, fresh);

		pool.Return(pooled);
		pool.Return(null);
		// The null was dropped, so this rent gets back the returned object.
		Assert.Same(pooled, pool.Rent());
		Assert.NotNull(pool.Rent());
	}
}

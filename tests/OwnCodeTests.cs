/*
 * Checks Car's speed rules frame by frame, and how NGJson reads the rank server's JSON lists and
 * single objects.
 */
using UnityEngine;
using Xunit;

// The rules of the game's own added classes.
public class OwnCodeTests
{
	/// <summary>
	/// Signed speed along the car's facing; it is negative in reverse.
	/// </summary>
	static float ForwardSpeed(Car car) { return Vector3.Dot(car.rigidbody.velocity, car.transform.forward); }

	[Fact]
	public void CarAcceleratesToItsTopSpeedSlowsDownBrakesReversesAndRestarts()
	{
		using (Session s = new Session())
		{
			s.Play("ClickedEasy");
			Car car = RP3D.GetDorvotroCar();
			car.SetAcc(true);
			s.host.Frames(1);
			// Speed is about 10 after one second of acceleration, reaches the top speed of 15
			// after two, and drops by about 5 per second when coasting. Slip takes off about 2
			// more.
			Assert.InRange(ForwardSpeed(car), 9.5f, 10.5f);
			s.host.Frames(1);
			Assert.Equal(15f, ForwardSpeed(car), 2);
			car.SetAcc(false);
			s.host.Frames(1);
			Assert.InRange(ForwardSpeed(car), 9.5f, 10.5f);
			car.bSlip = true;
			s.host.Frames(1);
			Assert.InRange(ForwardSpeed(car), 7.5f, 8.5f);
			car.SetAcc(true);
			car.SetBrake(true);
			s.host.Frames(0.3f);
			Assert.Equal(0f, car.GetSpeed());
			car.SetBrake(false);
			car.SetGear(false);
			s.host.Frames(1);
			// In reverse the top speed is 6.
			Assert.Equal(-6f, ForwardSpeed(car), 2);
			Assert.True(car.transform.position.z > 0);

			car.Restart();
			Assert.Equal(Vector3.zero, car.transform.position);
			Assert.Equal(0f, car.GetSpeed());
			// After Restart, a Fail no longer moves the car from the origin.
			Game.instance.Fail();
			s.host.Frames(0.5f);
			Assert.Equal(Vector3.zero, car.transform.position);
		}
	}

	[Fact]
	public void NGJsonReadsTheRankServersLists()
	{
		// Values come back as strings, numbers included. A missing key gives null, and a single
		// object counts as one entry.
		NGJson list = new NGJson("[{\"rank\":1,\"nick\":\"ann\",\"TLT\":812},{}]");
		Assert.Equal(2, list.GetCount());
		Assert.Equal("1", list.GetData(0, "rank"));
		Assert.Equal("ann", list.GetData(0, "nick"));
		Assert.Null(list.GetData(1, "nick"));
		NGJson error = new NGJson("{ \"rank\": 0, \"nick\": \"error\" }");
		Assert.Equal(1, error.GetCount());
		Assert.Equal("error", error.GetData(0, "nick"));
	}
}

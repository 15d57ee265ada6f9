using System;
using DaldaLia.Setup.Helpers;

namespace DaldaLia.Setup
{
	/// <summary>
	/// What the bundle knows about the product it installs.
	/// </summary>
	internal sealed class Product
	{
		public Product()
		{
			Prerequisites = new PrerequisiteItems();
		}

		/// <summary>
		/// The lowest installed version that this setup can update.
		/// </summary>
		public Version UpdateMinVersion { get; set; }

		/// <summary>
		/// The setup refuses to run after this date; default means it never expires.
		/// </summary>
		public DateTime InstallerExpired { get; set; }

		/// <summary>
		/// The date the trial ended; default means the trial has not expired.
		/// </summary>
		public DateTime TrialExpired { get; set; }

		public PrerequisiteItems Prerequisites { get; set; }
	}
}

/*
 * Payload handed to Signal listeners; it declares no members at all.
 */
namespace Common.Signal {
	public interface ISignalParameters {
	}
}

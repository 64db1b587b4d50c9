/*
 * Base class of the events that Events hands to its listeners.
 */
public class GameEvent {

}

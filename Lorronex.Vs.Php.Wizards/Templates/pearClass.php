<?php
$$INCLUDE$$

class $$MYCLASS$$ $$PARENT$$
{
}
?>
